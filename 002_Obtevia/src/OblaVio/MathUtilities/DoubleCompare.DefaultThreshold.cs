namespace OblaVio.MathUtilities
{
    public static partial class DoubleCompare
    {
        /// <summary>
        /// The tolerance the comparisons use when none is given: values this close count as equal.
        /// </summary>
        public const double EqualityDefaultThreshold = 1e-10;
    }
}
