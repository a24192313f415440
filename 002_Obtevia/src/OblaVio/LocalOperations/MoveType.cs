namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Direction in which a face moves relative to the material of its brep.
    /// </summary>
    public enum MoveType
    {
        Unknown,
        Outward,
        Inward,
        Mixed
    }
}
