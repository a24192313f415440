namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Constants of the spline construction.
    /// </summary>
    public static class IwConstants
    {
        /// <summary>
        /// The dimension of a 2D (parameter space) and of a 3D curve.
        /// </summary>
        public enum IwCurveDimension : byte
        {
            _2d = 2,
            _3d = 3
        }

        public const byte IW_SP_2D = 2;
        public const byte IW_SP_3D = 3;

        /// <summary>
        /// Points closer than this are one point when splines are built.
        /// </summary>
        public const double IW_SP_MIN_DISTANCE = 1.0e-10;
        public const double IW_SP_MIN_DISTANCE_SQUARED = IW_SP_MIN_DISTANCE * IW_SP_MIN_DISTANCE;

        public const int IW_SP_DEFAULT_DEGREE = 3;
    }
}
