namespace Teltazo.SolidsSharp
{
    /// <summary>
    /// Kernel-wide constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The absolute resolution of 3D positions: coordinates closer than this are equal.
        /// </summary>
        public const double IW_RESABS = 1.0e-10;

        /// <summary>
        /// The number of coordinates of a 3D point.
        /// </summary>
        public const byte dim_3 = 3;
    }
}
