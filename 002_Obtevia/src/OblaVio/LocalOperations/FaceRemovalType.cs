namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Which features a face removal takes away.
    /// </summary>
    public enum FaceRemovalType
    {
        All,
        OnlyAdditionFeatures,
        OnlySubtractingFeatures
    }
}
