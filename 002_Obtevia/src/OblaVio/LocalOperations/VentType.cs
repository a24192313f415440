namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Kind of vent face built between two faces of a local operation.
    /// </summary>
    public enum VentType
    {
        Mixed,
        BetweenAdjusted,
        BetweenExtended
    }
}
