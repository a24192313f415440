namespace OblaVio.SurfaceAnalysis
{
    /// <summary>
    /// Side of a surface something lies on, measured along the surface normal.
    /// </summary>
    public enum SurfaceSide
    {
        Unknown,
        PositiveNormal,
        NegativeNormal
    }
}
