namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// Tolerances of parameter-space comparisons.
    /// </summary>
    public static class IwTol
    {
        /// <summary>
        /// Parameters closer than this are equal.
        /// </summary>
        public const double Prec = 1.0e-10;
    }

    public static class BaseMath
    {
        public const double HALF_PI = System.Math.PI / 2.0;
    }

    /// <summary>
    /// Where a point lies against a plane: on it, on the side the normal points to (Inside) or
    /// behind it (Outside).
    /// </summary>
    public enum IwPointClassification
    {
        On,
        Inside,
        Outside
    }
}
