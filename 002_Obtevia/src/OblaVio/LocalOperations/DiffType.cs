namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Whether a difference part adds material to the brep or removes it from it, or is united
    /// with it.
    /// </summary>
    public enum DiffType
    {
        Add,
        Subtract,
        Union
    }
}
