namespace Obtevia.CDT
{
    /// <summary>
    /// Stored as a byte; NotFixed is 0, the default for new values.
    /// </summary>
    internal enum EdgeFixType : byte
    {
        NotFixed,
        Grid,
        Boundary,
        /// <summary>An edge that must stay (a grid edge) without bounding the region.</summary>
        Constrained = Grid
    }
}
