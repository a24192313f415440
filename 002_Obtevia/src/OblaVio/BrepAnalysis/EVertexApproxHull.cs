namespace OblaVio.BrepAnalysis
{
    /// <summary>
    /// Where a vertex lies relative to the approximate hull of a brep.
    /// </summary>
    public enum EVertexApproxHull
    {
        eNotHullVertex,
        eInHullVertex,
        eOutHullVertex,
        eBothHullVertex
    }
}
