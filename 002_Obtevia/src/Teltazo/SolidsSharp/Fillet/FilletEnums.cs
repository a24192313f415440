namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// How a fillet surface's cross sections are generated.
    /// </summary>
    public enum IwFilletSurfaceGeneratorType
    {
        Unknown,
        Linear,
        Circular,
        BlendCurve
    }

    /// <summary>
    /// How a self-intersecting fillet surface is repaired.
    /// </summary>
    public enum IwSeltIntersectionHandlingType
    {
        Blending,
        Smoothing
    }
}
