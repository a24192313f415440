namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Boolean operation of the intersection-graph booleans.
    /// </summary>
    public enum IGBooleanType
    {
        Union,
        Intersection,
        Subtraction
    }
}
