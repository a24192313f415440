namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Whether a difference part adds material to the brep (is united with it) or removes it from
    /// it.
    /// </summary>
    public enum DiffType
    {
        Add,
        Subtract
    }
}
