namespace OblaVio.Tessellation
{
    /// <summary>
    /// Default values of the tessellation.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Chord-height tolerance used when a caller gives none.
        /// </summary>
        public const double DefaultTessellationTolerance = 0.01;
    }
}
