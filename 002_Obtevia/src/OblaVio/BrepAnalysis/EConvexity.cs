namespace OblaVio.BrepAnalysis
{
    /// <summary>
    /// Convexity of an edge or vertex.
    /// </summary>
    public enum EConvexity
    {
        eConvex,
        eConcave,
        eTangent
    }
}
