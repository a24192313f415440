/*
 * Holds the immutable clash settings: a mode and an optional soft clash distance, validated once
 * at construction.
 */
using OblaVio.MathUtilities;
using System;

namespace OblaVio.ClashDetection
{
    /// <summary>
    /// Contains all settings for Clash Detection.
    /// </summary>
    public readonly struct ClashOptions
    {
        public readonly ClashMode Mode;
        public readonly double? SoftClashDistance;

        public ClashOptions(ClashMode mode, double? softClashDistance = null)
        {
            this.Mode = mode;
            if (softClashDistance != null && DoubleCompare.Negative(softClashDistance.Value))
                throw new ArgumentException("Soft clash distance should be non-negative");
            // Negative values throw. A value DoubleCompare does not find positive, such as zero,
            // becomes null, so the detector falls back to the summed tolerances.
            this.SoftClashDistance = softClashDistance is { } dis && DoubleCompare.Positive(dis) ? softClashDistance : null;
        }
    }
}
