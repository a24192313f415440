namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// What the intersection-graph boolean treats as one operand: each region, each shell, or the
    /// whole solid.
    /// </summary>
    public enum IGBooleanMode
    {
        Region,
        Shell,
        Solid
    }
}
