namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Whether a difference part adds material to the brep (is united with it) or removes it from
    /// it.
    /// </summary>
    public enum DiffType
    {
        Add,
        Subtract,
        // SetSurface's name for Add: an outward move agrees with a diff that is united with the brep.
        Union = Add
    }
}
