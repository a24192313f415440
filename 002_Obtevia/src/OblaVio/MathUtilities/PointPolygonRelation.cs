namespace OblaVio.MathUtilities
{
    /// <summary>
    /// Where a point lies relative to a polygon.
    /// </summary>
    public enum PointPolygonRelation
    {
        Inside,
        Outside,
        OnEdge,
        OnVertex
    }
}
