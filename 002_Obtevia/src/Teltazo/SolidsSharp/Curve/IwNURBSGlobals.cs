namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    /// <summary>
    /// Nothing more than an array of constants
    /// </summary>
    internal class IwNURBSGlobals
    {
        /// <summary>
        /// Weight bounds of 0.001 to 100.
        /// </summary>
        internal const double MinWeight = 0.001;
        internal const double MaxWeight = 100.0;
        internal const int MaximumDegree = 32;
        internal const int MaximumDerivative = 7;
    }
}
